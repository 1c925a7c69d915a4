using UnityEngine;

public class bgmusic : MonoBehaviour
{
    public AudioSource AudioSource;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so changing sound.canPlayMusic stops or resumes music within a
        // frame.
        if (AudioSource.isPlaying && !sound.canPlayMusic)
        {
            AudioSource.Stop();
        }
        else if (!AudioSource.isPlaying && sound.canPlayMusic)
        {
            AudioSource.Play();
        }
    }
}
