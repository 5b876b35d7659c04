using TMPro;
using UnityEngine;

namespace CyveTix.Game.UI {
    /// <summary>
    /// One row of texts, a column each.
    /// </summary>
    public class UITextList : MonoBehaviour {
        public TextMeshProUGUI[] texts;

        public void SetText(int column, string text) {
            texts[column].text = text;
        }
    }
}
