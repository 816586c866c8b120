// Stand-in for Unity's UnityEngine.UI.Image: sprite and fill amount as plain state.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set
            {
                if (m_Sprite == value)
                    return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public float fillAmount
        {
            get => m_FillAmount;
            // Unlike Unity's setter, a changed fill amount marks no vertices dirty.
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }
}
