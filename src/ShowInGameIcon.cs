/*
 * Caches its Image in Awake, deactivates its own GameObject whenever it is enabled so that it
 * stays hidden, and opens loadedlink on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowInGameIcon : MonoBehaviour
{
    private Sprite loadedsprite;
    private string loadedlink;

    private Image thisimage;
    void Awake()
    {
        thisimage = GetComponent<Image>();
    }
    private void OnEnable()
    {
        gameObject.SetActive(false);
    }

    public void OnButtonClick()
    {
        Application.OpenURL(loadedlink);
    }
}
