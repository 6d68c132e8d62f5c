/*
 * Base for components that react to trigger lists routed by a ProgressEventBroker. It subscribes
 * in OnEnable and unsubscribes in OnDisable, so a disabled listener receives no events. Each list
 * is handed to the subclass's ProcessEvent.
 */
using System.Collections.Generic;
using Environment.ProgressEvents.Triggers;
using UnityEngine;

namespace Environment.ProgressEvents
{
    public abstract class BrokerListener<T> : MonoBehaviour where T : TriggerEvent
    {
        [Header("Progress broker")]
        [SerializeField] private ProgressEventBroker<T> eventBroker;

        [Header("Debug")]
        [SerializeField] protected bool debug;

        protected abstract void ProcessEvent(IList<T> args);

        protected virtual void Start()
        {
            // Debug logging is forced off outside the editor and development builds, whatever the
            // inspector says.
            if (!Application.isEditor && !Debug.isDebugBuild) debug = false;
        }

        protected virtual void OnEnable()
        {
            if (eventBroker == null)
            {
                Debug.LogError($"{name} - Event broker not assigned");
                return;
            }

            eventBroker.RoutedEvent += OnRoutedEvent;
        }

        protected virtual void OnDisable()
        {
            if (eventBroker != null)
                eventBroker.RoutedEvent -= OnRoutedEvent;
        }

        private void OnRoutedEvent(object _, IList<T> args)
        {
            if (debug) Debug.Log($"{name} - Event received: {args}");
            ProcessEvent(args);
        }
    }
}
