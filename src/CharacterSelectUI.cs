/*
 * Builds the character carousel from every row of the player static data and starts it centered on
 * the player key that the game data manager has saved as selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterSelectUI : SelectUI<CharacterSelectParts>
{
    protected override void Start ()
    {
		List<BasicData.Detail> dataList = SingletonMonoBehaviour<StaticDataManager>.Instance.DataDict[StaticDataType.PlayerData].List;
		// The parts must exist before base.Start runs, because its delayed lookup matches each
		// part's key against the saved key.
		CreateUI(dataList,"Prefabs/UI/CharacterSelectParts");
		base.Start();
    }

	protected override string GetInitialCenterKey()
	{
		return SingletonMonoBehaviour<GameDataManager>.Instance.LoadSelectedPlayerKey();
	}

}
