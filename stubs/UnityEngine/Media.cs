// A stand-in for the Unity engine, which can't be had here: art and sound are blank placeholders
// that carry a name, and a sound that plays is told on the console.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animation : Behaviour
    {
        public string playing;

        public void CrossFade(string animation) => playing = animation;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool played;

        // A disabled source is silent; enabled again, its clip goes on.
        public bool isPlaying => enabled && played;

        public void Play()
        {
            played = true;
            Tell(clip);
        }

        public void PlayOneShot(AudioClip clip) => Tell(clip);

        void Tell(AudioClip sound)
        {
            if (enabled)
                Console.WriteLine("♪ " + sound.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
