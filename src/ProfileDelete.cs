/*
 * Asks for confirmation before deleting all saved data, then reloads the current scene so it
 * starts from the fresh state.
 */
using UnityEngine;

public class ProfileDelete : MonoBehaviour {


	public string[] files;
    public GameObject confirmDialogue;

    GameObject inst;
	public void OnDelete () {
       inst = Instantiate(confirmDialogue);
       var confirmD = inst.GetComponent<ConfirmDialogue>();
       // Parented under this object's parent with worldPositionStays false, then centred on it.
       inst.transform.SetParent(gameObject.transform.parent,false);
        inst.GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);

        // The dialogue calls back into these two methods, both of which destroy it.
        confirmD.OnConfirm = OnConfirm;
        confirmD.OnCancel = OnCancel;

        confirmD.TabText.text = "<color=red>Warning </color>";
        confirmD.Context.text = "<color=red> All Progress will be lost </color>";
        
	}

    void OnCancel() {
        Destroy(inst);
    }

    void OnConfirm() {
        Destroy(inst);
        Data.DeleteAllFiles();
        // Reloads through the loading screen when one exists, otherwise loads the scene directly.
        if (ElnoNix.LoadingScreen.Instance)
            ElnoNix.LoadingScreen.Instance.Load(Application.loadedLevelName);
        else
            Application.LoadLevel(Application.loadedLevel);
    }

}
