using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private Button initialButton;

    [SerializeField]
    private GameObject controlMenu;
    // Start is called before the first frame update
    void Start()
    {
        // Gives keyboard and gamepad navigation a starting selection.
        initialButton.Select();
    }

    // Update is called once per frame
    void Update()
    {
        // JoystickButton1 closes the controls panel and moves focus back to the initial button.
        if (controlMenu.active && Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            controlMenu.SetActive(false);
            initialButton.Select();
        }
    }
    public void StartGame(){
        // Loads scene index 1 from the build settings.
        SceneManager.LoadScene(1);
    }

    

    
}
