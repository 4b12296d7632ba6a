// Unity arayüzü (UnityEngine.UI) için sade bir yedek (stand-in): src/ ve örneğin çağırdığı üyeler.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
