/*
 * Opens a dialog by its object name. Awake makes the group that woke last the Instance. If no
 * dialog has the name, nothing opens and the action is never called.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI {
    /// <summary>
    /// The scene's dialogs, opened by the name of their object.
    /// </summary>
    public class UISimpleDialogGroup : MonoBehaviour {
        public static UISimpleDialogGroup Instance { get; private set; }

        public UISimpleDialog[] dialogs;

        void Awake() {
            Instance = this;
        }

        public void Show(string name, UnityAction action) {
            foreach(UISimpleDialog dialog in dialogs) {
                // The first dialog whose name matches is shown.
                if(dialog.gameObject.name == name) {
                    dialog.Show(action);
                    return;
                }
            }
        }
    }
}
