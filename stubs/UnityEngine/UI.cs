// Stand-in for UnityEngine.UI (not Unity's code): plain Text, Image and Button holders.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        // The object's transform as a RectTransform (it replaces the plain Transform if needed).
        public RectTransform rectTransform => (RectTransform)gameObject.AddComponent(typeof(RectTransform));
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float fillAmountField = 1f;
        public float fillAmount { get => fillAmountField; set => fillAmountField = Mathf.Clamp01(value); }
        public void SetNativeSize() { }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}
