// Stand-in for Unity's UI Text: holds the string it would show.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string mText = "";

        public virtual string text
        {
            get { return mText; }
            set { mText = value ?? ""; }
        }
    }
}
