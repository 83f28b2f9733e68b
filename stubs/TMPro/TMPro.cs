// Stand-in for TextMesh Pro (TMPro): texts that keep their string, an input field with its events.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public void SetText(string sourceText) => text = sourceText;
        public void ForceMeshUpdate() { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class SubmitEvent : UnityEvent<string> { }
        public string text { get; set; } = "";
        public ContentType contentType { get; set; }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }
}
