using DataAccessLayer.WebAPI;
using UnityEngine;

namespace Test
{
    public class PlayerScoreTest : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            // Sends one fixed score as soon as the DB operator is ready.
            WebAPIController.Instance.OnDBOperatorInitialized += (_, dbOperator) =>
            {
                StartCoroutine(dbOperator.SetPlayerScore(100, "TST", "PELMEVO"));
            };
        }
    }
}
