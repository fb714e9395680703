/*
 * Maps each scene number to its name; the fields are public so Unity serializes the table.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// シーン番号とシーン名の対応表
/// </summary>
public class SceneData : ScriptableObject
{
    public List< Param > list;

    [System.Serializable]
    public class Param
    {
        public int No;
        public string Name;
    }
}
