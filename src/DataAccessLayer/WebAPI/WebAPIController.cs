/*
 * Keeps a single instance alive across scenes that owns the web API operator and watches the
 * connection. Start picks the debug or production Connection, builds a Router and a
 * WebAPIDBOperator, and assigns it, which raises OnDBOperatorInitialized. Update then runs
 * TestConnection as a coroutine again and again, and each result updates ConnectionStatus.
 * GetDBOperator hands out the operator only while the last check succeeded.
 */
using DataAccessLayer.Operators;
using System;
using UnityEngine;

namespace DataAccessLayer.WebAPI
{
    public class WebAPIController : MonoBehaviour
    {
        [Header("Debug Connection")]
        [SerializeField] private bool enableDebug = true;

        [Header("Debug Connection")]
        [SerializeField] private Connection debugConnection;
        [Header("Prod Connection")] 
        [SerializeField] private Connection prodConnection;

        [Header("Connection Testing")]
        [SerializeField] private int testConnectionSeconds = 20;

        public static WebAPIController Instance { get; private set; }

        private IUnityDBOperator dbOperator;
        private IUnityDBOperator DBOperator
        {
            get { return dbOperator; }
            set
            {
                // Assigning the same operator again raises no event. Subscribers hear about each
                // change only once.
                if (dbOperator == value) return;

                dbOperator = value;
                OnDBOperatorInitialized?.Invoke(this, value);
            }
        }
        public EventHandler<IUnityDBOperator> OnDBOperatorInitialized;

        private bool connectionStatus;
        public bool ConnectionStatus
        {
            get { return connectionStatus; }
            set
            {
                // The setter acts only on a real change, so it logs an error and raises
                // ConnectionStatusChanged only when the status flips. Repeated failures log here
                // once, unlike OnConnectionChecked.
                if (connectionStatus == value) return;

                connectionStatus = value;
                if (!value)
                {
                    Debug.LogError("No se puede establecer conexión con el servidor " + name);
                }

                ConnectionStatusChanged?.Invoke(this, value);
            }
        }
        public event EventHandler<bool> ConnectionStatusChanged;
        

        private Coroutine CheckingConnectionCoroutine { get; set; }
        /// <summary>
        /// This is non-null from the moment a test starts until OnConnectionChecked clears it,
        /// which stops tests from overlapping.
        /// </summary>
        private bool IsCheckingConnection => CheckingConnectionCoroutine != null;

        /// <summary>
        /// Seconds left until the next connection test. It starts at 0.
        /// </summary>
        private float timeCounter;

        private void Awake()
        {
            // A second instance disables itself, so its Update and Start never run. The first
            // instance stays the one used.
            if (Instance != null)
            {
                enabled = false;
                return;
            }

            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        private void Start()
        {
            Connection connection;
            // The debug connection is used only in the editor or in debug builds, and only when
            // enableDebug is set. All other builds use prodConnection.
            if (Application.isEditor || Debug.isDebugBuild)
            {
                if (enableDebug)
                {
                    connection = debugConnection;
                }
                else
                {
                    connection = prodConnection;
                }
            }
            else
            {
                connection = prodConnection;
            }

            Router router = new Router(connection.Http.ConvertToString(),
                connection.Host, connection.Port);
            DBOperator = new WebAPIDBOperator(router);
        }

        private void Update()
        {
            // The counter starts at 0, so the first Update drops it below zero and the next one
            // starts a test. Each result sets it back to testConnectionSeconds, for example 20 s
            // until the next test. While a test is running the counter keeps falling, but no new
            // test starts.
            if (timeCounter >= 0f || IsCheckingConnection)
            {
                timeCounter -= Time.deltaTime;
                return;
            }

            // Start has already assigned DBOperator here, because Unity calls Start before the
            // first Update.
            CheckingConnectionCoroutine = StartCoroutine(DBOperator
                .TestConnection(OnConnectionChecked));
        }

        /// <summary>
        /// Returns null if the operator was never built, or if the connection status is false. The
        /// status is false until the first successful test, so callers must handle null.
        /// </summary>
        public IUnityDBOperator GetDBOperator()
        {
            if (DBOperator == null)
            {
                Debug.LogError("No se ha podido inicializar el DBOperator. " +
                    "Objeto " + name);
                return null;
            }

            if (!ConnectionStatus)
            {
                Debug.LogWarning("No se puede establecer conexión con el servidor. " +
                    "Objeto " + name);
                return null;
            }

            return DBOperator;
        }

        private void OnConnectionChecked(bool status)
        {
            ConnectionStatus = status;

            // Clearing the coroutine and resetting the counter together schedule the next test in
            // Update.
            CheckingConnectionCoroutine = null;
            timeCounter = testConnectionSeconds;

            if (!ConnectionStatus)
            {
                Debug.LogError("No se ha podido establecer conexión con la API Web");
            }
        }
    }
}
