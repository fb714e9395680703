/*
 * Keeps a pool of inactive decoration instances for each stage. Start loads every stage's
 * decoration prefabs and makes one instance of each, which is parked in its pool after a short
 * delay. GetRandom picks a random decoration for the selected stage, reuses a pooled instance or
 * loads a new one, and activates it. Relase deactivates an instance and returns it. An object's
 * name is its pool key, so instance names must keep the "stage/prefab" form.
 */
using UnityEngine;
using System.Collections.Generic;

public class DecorationPool : MonoBehaviour {
  private Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();
  private Dictionary<string, List<string>> _decorationNameDict = new Dictionary<string, List<string>>();

  private void Start() {
    var stageData = SingletonMonoBehaviour<StaticDataManager>.Instance.DataDict[StaticDataType.StageData];

    // Column 0 of each stage row names the folder under Prefabs/Decoration.
    foreach (BasicData.Detail stageDetail in stageData.List) LoadDecoration(stageDetail.List[0]);
  }

  private void LoadDecoration(string stageKey) {
    List<GameObject> decorations = new List<GameObject>(Resources.LoadAll<GameObject>("Prefabs/Decoration/" + stageKey));
    _decorationNameDict[stageKey] = new List<string>();

    foreach (GameObject decoration in decorations) {
      _decorationNameDict[stageKey].Add(stageKey + "/" + decoration.name);
      // Pools are keyed by stage folder and prefab name, so same-named decorations in different
      // stages keep their own lists.
      _pool[stageKey + "/" + decoration.name] = new List<GameObject>();

      GameObject newDecoration = Instantiate(decoration);
      newDecoration.transform.position = Vector3.zero;
      newDecoration.name = stageKey + "/" + decoration.name;
      
      // Each preloaded instance stays active for 0.15s before Relase deactivates it and adds it to
      // its pool.
      StartCoroutine(this.DelayMethod(0.15f, () => {
        Relase(newDecoration);
      }));      
    }
  }

  public GameObject GetRandom() {    
    string currentStageKey = SingletonMonoBehaviour<GameDataManager>.Instance.LoadSelectedStageKey();
    // The selected stage must be one that Start loaded, or this lookup fails. The int Random.Range
    // excludes its upper bound, so any index from 0 to Count − 1 can be drawn.
    var decorationNames = _decorationNameDict[currentStageKey];
    string randomKey = decorationNames[Random.Range(0, decorationNames.Count)];
    GameObject result = null;

    if (_pool[randomKey].Count > 0) {
      // Takes the first pooled instance and removes it from the list while it is in use.
      result = _pool[randomKey][0];
      _pool[randomKey].Remove(result);
    } else {
      string path = "Prefabs/Decoration/" + randomKey;
      result = Instantiate(Resources.Load<GameObject>(path));
      // The name is set to the pool key so that Relase later files the instance back into the
      // right list.
      result.name = randomKey;
      
      result.transform.parent = transform;
    }

    result.SetActive(true);

    return result;
  }

  public void Relase(GameObject target) {
    target.SetActive(false);
    target.transform.parent = transform;
    // A target whose name is not a pool key makes this lookup fail.
    _pool[target.name].Add(target);
  }
}
