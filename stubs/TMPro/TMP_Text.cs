// Stand-in for TextMesh Pro's TMP_Text: holds the string it would show.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string mText = "";

        public virtual string text
        {
            get { return mText; }
            set { mText = value; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
