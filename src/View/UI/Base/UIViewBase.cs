using System;
using UnityEngine;

namespace Modules.App.View.UI.Base
{
    /// <summary>
    /// Base of every window, popup, panel and strip. A view is visible while its GameObject is
    /// active; UIManager decides which views are shown and calls Show and Hide.
    /// </summary>
    public class UIViewBase : MonoBehaviour
    {
        #region EVENTS

        public event Action Showing;
        public event Action Hiding;
        public event Action Hided;

        #endregion

        #region PUBLIC_METHODS

        public bool IsVisible()
        {
            return gameObject.activeInHierarchy;
        }

        /// <summary>
        /// The GameObject is activated before Showing is raised, so Showing handlers already find
        /// the view active (coroutines, isActiveAndEnabled).
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);

            OnShowing();
        }

        /// <summary>
        /// Hiding is raised while the view is still active and Hided once it is not.
        /// </summary>
        public void Hide()
        {
            OnHiding();

            gameObject.SetActive(false);

            OnHided();
        }

        #endregion

        #region UNITY_CALLBACKS

        private void Awake()
        {
            Initialize();
        }

        private void OnDestroy()
        {
            Release();
        }

        /// <summary>
        /// Runs once, when the scene that holds the view is loaded and its references are set.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        protected virtual void Release()
        {
        }

        #endregion

        #region EVENT_CALLBACKS

        private void OnShowing()
        {
            if (Showing != null)
                Showing();
        }

        private void OnHiding()
        {
            if (Hiding != null)
                Hiding();
        }

        private void OnHided()
        {
            if (Hided != null)
                Hided();
        }

        #endregion
    }
}
