/*
 * Tracks one CurrentMenu and switches panels by setting the Animator "IsOpen" flag on the outgoing
 * and incoming Menu components. Depending on the menu's name, it also turns a shared background
 * panel on or off. Awake deactivates every object in disabledObjects and takes the background from
 * the first child of backgroundHolder; some methods then pick menus from that array by fixed
 * index. A second scheme, PlayOpenAnimation and PlayStopAnimation, tracks a single open Animator
 * in openObject and toggles it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour {

	public Menu CurrentMenu;
	[HideInInspector]
	public Animator openObject;

	public GameObject[] disabledObjects;
	public GameObject backgroundHolder;
	private GameObject background;

	public Animator menuAnimator;

	private void Awake() {
		if( disabledObjects != null ) {
			for( int i = 0; i < disabledObjects.Length; i++ ) {
				// Every entry must be assigned, since each one is dereferenced here.
				disabledObjects[i].SetActive(false);
			}
		}

		if( backgroundHolder != null ) {
			background = backgroundHolder.transform.GetChild(0).gameObject;
		}
	}

	private void Start() {
		// Outside the scene named "MapScene", the menu assigned in the Inspector opens at start.
		if( SceneManager.GetActiveScene().name != "MapScene" && CurrentMenu.gameObject != null ) {
			ShowMenu(CurrentMenu.gameObject);
		}
	}

	public void EnableObject(GameObject gameObject) {
		if( gameObject != null ) {
			if( !gameObject.activeSelf ) {
				gameObject.SetActive(true);
				// Opening the object named "GameplayMenu" also closes the background panel.
				if( gameObject.name.Equals("GameplayMenu") && background != null ) {
					background.GetComponent<Menu>().IsOpen = false;
				}
			}
		}
	}

	public void DisableObject(GameObject gameObject) {
		if( gameObject != null ) {
			if( gameObject.activeSelf ) {
				gameObject.SetActive(false);
			}
		}
	}

	public void PlayAnimation(string stateName) {
		menuAnimator.SetTrigger(stateName);
	}

	public void LoadScene(string levelName) {
		// An empty name is skipped, and any exception thrown while loading is caught and logged
		// instead of reaching the caller.
		if( levelName != string.Empty ) {
			try {
				SceneManager.LoadScene(levelName);
			} catch( System.Exception e ) {
				Debug.Log("Can't load scene: "+e.Message);
			}
		}
	}

	public void LoadSceneAsync(string levelName) {
		if( levelName != string.Empty ) {
			try {
				SceneManager.LoadSceneAsync(levelName);
			} catch( System.Exception e ) {
				Debug.Log("Can't load scene: " + e.Message);
			}
		}
	}

	public void ShowMenu(GameObject menu) {

		if( CurrentMenu != null ) {
			CurrentMenu.IsOpen = false;
		}

		// Gameplay, tutorial, character and ready menus close the background; any other menu
		// activates and opens it.
		if( menu.name != "GameplayMenu" &&
			menu.name != "TutorialMenu" &&
			menu.name != "CharacterMenu" &&
            menu.name != "HolderReady" &&
			background != null ) {
			background.SetActive(true);
			background.GetComponent<Menu>().IsOpen = true;
		} else if( background != null && background.activeInHierarchy ) {
			background.GetComponent<Menu>().IsOpen = false;
		}


		menu.SetActive(true);
		CurrentMenu = menu.GetComponent<Menu>();
		if( CurrentMenu != null ) {
			CurrentMenu.IsOpen = true;
		}
	}

	public void ShowMenuWithoutClosePreviousMenu(GameObject menu) {
		menu.SetActive(true);
		CurrentMenu = menu.GetComponent<Menu>();
		CurrentMenu.IsOpen = true;
	}

	public void ShowMenuOnButtonClick(GameObject menu) {
		if( CurrentMenu != null ) {
			CurrentMenu.IsOpen = false;
		}
		menu.SetActive(true);
		CurrentMenu = menu.GetComponent<Menu>();
		CurrentMenu.IsOpen = true;
		SoundManager.Instance.SoundClickPlay();
	}

	public void ShowMenuWithoutAnimator(GameObject menu) {
		menu.SetActive(true);
	}

	public void CloseMenu(GameObject menu) {
		if( menu != null ) {
			menu.GetComponent<Menu>().IsOpen = false;
		}
	}

	public void ShowMenuMapBottom() {
		if( CurrentMenu != null ) {
			CurrentMenu.gameObject.SetActive(false);
		}
		// Index 9 of disabledObjects must hold a Menu. Here the previous menu is deactivated
		// outright instead of being animated closed.
		CurrentMenu = disabledObjects[9].GetComponent<Menu>();
		CurrentMenu.gameObject.SetActive(true);
		CurrentMenu.IsOpen = true;
	}

	public void ShowMenuStory() {
		if( CurrentMenu != null ) {
			CurrentMenu.IsOpen = false;
		}
		// Index 10 is activated without setting its IsOpen flag.
		CurrentMenu = disabledObjects[10].GetComponent<Menu>();
		CurrentMenu.gameObject.SetActive(true);
	}

	#region New Version For menu Animaton

	public void PlayOpenAnimation(Animator animator) {
		if( !animator.gameObject.activeSelf ) {
			animator.gameObject.SetActive(true);
		}

		// Calling again with the Animator that is already open closes it. Opening a different one
		// first closes the previous one.
		if( openObject != animator ) {

			if( openObject != null ) {
				PlayStopAnimation(openObject);
			}

			animator.SetBool("IsOpen", true);
			openObject = animator;
		} else {
			PlayStopAnimation(openObject);
		}
	}

	public void PlayStopAnimation(Animator animator) {
		openObject = null;
		animator.SetBool("IsOpen", false);
	}

	#endregion
}
