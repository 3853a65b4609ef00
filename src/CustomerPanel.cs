using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Customer panel.
/// </summary>
public class CustomerPanel : MonoBehaviour {

    [SerializeField]
    private Text customerText;

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable() {
        EventManager.Instance.AddListener<CustomerServeEvent>(DidServeCustomer);
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled () or inactive.
    /// </summary>
    void OnDisable() {
        if(EventManager.Instance != null){
            EventManager.Instance.RemoveListener<CustomerServeEvent>(DidServeCustomer);
        }
    }

    /// <summary>
    /// Raises the did serve customer event.
    /// </summary>
    /// <param name="serveEvent">Serve event.</param>
    private void DidServeCustomer(CustomerServeEvent serveEvent) {
        int customers = serveEvent.customers;
        // Shows the total sent with the event, not a local count.
        customerText.text = "" + customers;
    }
}
