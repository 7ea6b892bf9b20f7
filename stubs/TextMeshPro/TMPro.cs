// Stand-in for TextMeshPro (namespace TMPro): text components that hold their text.
using UnityEngine;

namespace TMPro {
    public class TMP_Text : Behaviour {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text {
    }
}
