/*
 * Serializable wrapper whose forces list holds every ForceData tier for deserialising.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 爪子抓力的分档（Config/createrole/ForcesData，JSON）
/// </summary>
[Serializable]
public class ForcesData
{
    public List<ForceData> forces;
}
