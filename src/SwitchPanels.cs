/*
 * Keeps two objects in opposite states: while the Toggle on this object is on, Menu shows and
 * Panel hides; when it is off, the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchPanels : MonoBehaviour
{
	public GameObject Menu;
	public GameObject Panel;
	// Use this for initialization
	void Awake ()
	{
		Toggle toggle = GetComponent<Toggle>();

		toggle.onValueChanged.AddListener(OnToggleClick);
	}

    public void OnToggleClick(bool isActive)
    {
		Menu.SetActive(isActive);
        Panel.SetActive(!isActive);
    }
}
