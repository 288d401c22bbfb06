using UnityEngine;

public class DummyLoader : MonoBehaviour {

    bool isLoading = false;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Update keeps running until the new scene replaces this one, so the flag makes sure the
        // load is requested only once.
        if (!isLoading) {
            isLoading = true;
            // Falls back to the main menu when no scene has been saved under the key.
            string nextScene = PlayerPrefs.GetString(CONST.KEY_CURRENT_SCENE, CONST.MAIN_MENU);
            Application.LoadLevel(nextScene);
        }
    }
}
