/*
 * Builds the stage carousel from every row of the stage static data and starts it centered on the
 * stage key saved as selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectUI : SelectUI<StageSelectParts>
{
    protected override void Start()
    {
		List<BasicData.Detail> dataList = SingletonMonoBehaviour<StaticDataManager>.Instance.DataDict[StaticDataType.StageData].List;
		CreateUI(dataList,"Prefabs/UI/StageSelectParts");
		base.Start();
    }

	protected override string GetInitialCenterKey()
	{
		return SingletonMonoBehaviour<GameDataManager>.Instance.LoadSelectedStageKey();
	}
}
