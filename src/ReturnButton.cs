using UnityEngine;
using UnityEngine.UI;

public class ReturnButton : MonoBehaviour
{
    public Button btn;
    public GameObject obj;
    // Start is called before the first frame update
    void Start()
    {
        btn.onClick.AddListener(ReturnBtn);
    }

    public void ReturnBtn()
    {
        // The panel is only hidden, not destroyed, so it can be shown again.
        obj.gameObject.SetActive(false);
    }
}
