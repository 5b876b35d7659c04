using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CyveTix.Game.UI {
    /// <summary>
    /// Base of the game's dialogs. Show opens the dialog and keeps its data and action; HideAnimation
    /// closes it and hands back to the action once, the int form with action_value.
    /// </summary>
    public class UISimpleDialog : MonoBehaviour {
        protected Dictionary<string, object> data;
        protected int action_value;
        UnityAction action;
        UnityAction<int> valueAction;

        public virtual void Show(UnityAction action) {
            Open(null, action, null);
        }

        public virtual void Show(Dictionary<string, object> data, UnityAction action) {
            Open(data, action, null);
        }

        public virtual void Show(Dictionary<string, object> data, UnityAction<int> action) {
            Open(data, null, action);
        }

        void Open(Dictionary<string, object> data, UnityAction action, UnityAction<int> valueAction) {
            this.data = data;
            this.action = action;
            this.valueAction = valueAction;
            gameObject.SetActive(true);
        }

        public virtual void Close() {
            HideAnimation("Hide");
        }

        protected void ShowAnimation(string state) {
            GetComponent<Animator>().Play(state);
        }

        protected void HideAnimation(string state) {
            ShowAnimation(state);
            gameObject.SetActive(false);
            UnityAction done = action;
            UnityAction<int> doneValue = valueAction;
            action = null;
            valueAction = null;
            if(done != null) {
                done();
            }
            if(doneValue != null) {
                doneValue(action_value);
            }
        }

        /// <summary>
        /// Runs every frame while the dialog is shown.
        /// </summary>
        protected virtual void UpdateDialog() {
        }

        void Update() {
            UpdateDialog();
        }
    }
}
