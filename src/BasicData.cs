/*
 * A table asset made of rows of string columns; the fields are public so Unity serializes them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 表形式の静的データ（1行がDetail、その各列が文字列）
/// </summary>
public class BasicData : ScriptableObject
{
    public List< Detail > List;

    [System.Serializable]
    public class Detail
    {
        public List< string > List;
    }
}
