/*
 * On click, adds AutoSolve to each letter in the Init on "Arthur" that still has a drag, pointing
 * each one at the game's DropZone.
 */
using UnityEngine;

public class ButtonSolve : MonoBehaviour {
  public GameObject main;

  void Start () {
    main = GameObject.Find("Arthur");
  }

  public void OnClick () {
    D.Log("cliqued");
    Init i = main.GetComponent<Init>();
    DropZone dz = i.dropZone.GetComponent<DropZone>();
    Letter[] gs = i.gs;

    foreach (Letter g in gs) {
      if (g.drag == null) continue;
      AutoSolve a = SuckLess.Add<AutoSolve>(g.gameObject);
      a.dropzone = dz;
    }
  }
}
