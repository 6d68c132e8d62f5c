using DataAccessLayer.Operators;
using DataAccessLayer.WebAPI;
using UIElements.General.LoadingViews;
using UnityEngine;

namespace UIElements.Ranking
{
    /// <summary>
    /// A view that loads items that are obtain from the WebAPI.
    /// It does not load items until there is an active connection to the WebAPI.
    /// </summary>
    /// <typeparam name="T"> Elements that will load. </typeparam>
    public abstract class WebAPILoadingView<T> : LoadingView<T> where T : UnityEngine.Object
    {
        protected IUnityDBOperator DBOperator { get; private set; }

        private void Start()
        {
            // Already connected: loading is enabled at once and no status listener is added.
            if (WebAPIController.Instance.ConnectionStatus)
            {
                DBOperator = WebAPIController.Instance.GetDBOperator();
                CanLoad = true;
                return;
            }
            CanLoad = false;

            // Loading is enabled on the first true status; a later false status does not disable
            // it.
            WebAPIController.Instance.ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        private void OnDestroy()
        {
            if (WebAPIController.Instance != null)
            {
                WebAPIController.Instance.ConnectionStatusChanged -= OnConnectionStatusChanged;
            }
        }

        private void OnConnectionStatusChanged(object sender, bool status)
        {
            if (status)
            {
                DBOperator = WebAPIController.Instance.GetDBOperator();
                CanLoad = true;
            }
        }
    }
}
