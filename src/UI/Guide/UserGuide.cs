using UnityEngine;

namespace UI.Guide
{
    /// <summary>
    /// The tutorial overlay of one lesson; a click ends it.
    /// </summary>
    public class UserGuide : MonoBehaviour
    {
        public enum GuideType
        {
            JIUGUAN,
            XUNLIANCHANG,
            TIEJIANGPU,
            YANJIUYUAN,
            JINKUANG,
            JINGJICHANG,
            SHOP,
            ENDLESSTOWER,
            SPECIAL,
            ROB,
            DAILYTASK
        }

        public GuideType Type;
        public int Step;

        private void OnClick()
        {
            Destroy(gameObject);
        }
    }
}
