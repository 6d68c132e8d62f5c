/*
 * Turns frame progress from a transitioner controller into trigger lists. OnEnable subscribes to
 * the controller's LevelProgressUpdated. Start builds a Router over the subclass's dictionary,
 * which subclasses supply through CastDict. Each progress event goes to the router, and every list
 * the router emits is re-raised as RoutedEvent with the broker as sender.
 */
using System.Collections.Generic;
using Environment.ImageTransitioners;
using Environment.ProgressEvents.Triggers;
using UnityEngine;

namespace Environment.ProgressEvents
{
    public abstract class ProgressEventBroker<T> : MonoBehaviour where T : TriggerEvent
    {
        [SerializeField] private BaseTransitionerController transitioner;

        public abstract TriggerDictionary<T> CastDict();

        private IProgressEventRouter<T> Router { get; set; }
        public event System.EventHandler<IList<T>> RoutedEvent;

        private void Start()
        {
            if (CastDict() == null) Debug.LogError($"{name} - No trigger dictionary defined.");

            Router = GetRouter();
            Router.RoutedEvent += RaiseRoutedEvent;
        }

        private void OnEnable()
        {
            transitioner.LevelProgressUpdated += RouteProgress;
        }

        private void OnDisable()
        {
            transitioner.LevelProgressUpdated -= RouteProgress;
        }

        private void OnDestroy()
        {
            // The router subscription lasts from Start until destruction, while the controller
            // subscription follows enable and disable.
            Router.RoutedEvent -= RaiseRoutedEvent;
        }

        private void RouteProgress(object _, LevelFrameProgressArgs args)
        {
            Router.Route(args);
        }

        private void RaiseRoutedEvent(object sender, IList<T> args)
        {
            RoutedEvent?.Invoke(this, args);
        }

        private IProgressEventRouter<T> GetRouter()
        {
            return new Router<T>(CastDict());
        }
    }
}
