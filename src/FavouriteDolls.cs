/*
 * Keeps a weighted list of every loaded doll for random picks, in which liked dolls weigh 300 and
 * the others 100. The constructor wraps all dolls from PersistentMode.instance.AllDollsData and
 * hands the list to FavouritePanelUI. SetLiked and CancelLiked change one entry and pass the list
 * to the panel again, and GetRandomDollData rolls against the current weights.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;
public class FavouriteDollData
{
    public DollData dollData;
    public bool isLiked;
    public int weight;
}

public class FavouriteDolls
{
    private List<FavouriteDollData> favouriteDollDatas;

    private int initialWeight = 100;
    private int likedWeight = 300;

    public FavouriteDolls()
    {
        favouriteDollDatas = new List<FavouriteDollData>();
        InitFavouriteDolls();
    }

    private int Count { get { return favouriteDollDatas.Count; } }

    private void InitFavouriteDolls()
    {
        // Replaces the list made in the constructor. The wrappers arrive with weight 0, so this
        // loop must run before any roll.
        favouriteDollDatas = PersistentMode.instance.AllDollsData.GetFavouriteDollDatas();
        for (int i = 0; i < favouriteDollDatas.Count; i++)
        {
            favouriteDollDatas[i].isLiked = false;
            favouriteDollDatas[i].weight = initialWeight;
        }

        FavouritePanelUI.Instance.SetFavouriteDollDatas(favouriteDollDatas);
    }

    public void SetLiked(FavouriteDollData favouriteDollData)
    {
        // Matches by reference, so the argument must be an entry from this list, such as one the
        // panel received.
        FavouriteDollData findData = favouriteDollDatas.Find(x => x == favouriteDollData);
        findData.isLiked = true;
        findData.weight = likedWeight;
        FavouritePanelUI.Instance.SetFavouriteDollDatas(favouriteDollDatas);
    }

    public void CancelLiked(FavouriteDollData favouriteDollData)
    {
        FavouriteDollData findData = favouriteDollDatas.Find(x => x == favouriteDollData);
        findData.isLiked = false;
        findData.weight = initialWeight;
        FavouritePanelUI.Instance.SetFavouriteDollDatas(favouriteDollDatas);
    }

    /// <summary>
    /// Marks named dolls as liked with their liked weight, as SetLiked does. Unknown names are ignored.
    /// </summary>
    public void ParseLikedDollNamesBy(string names)
    {
        // Only the whole string is trimmed, so spaces around commas stay part of the names and
        // such a name never matches. Unlike SetLiked, this does not push the list to
        // FavouritePanelUI.
        List<string> trimmedNames = names.Trim().Split(',').ToList<string>();
        if (trimmedNames == null) return;

        for (int i = 0; i < trimmedNames.Count; i++)
        {
            FavouriteDollData findData = favouriteDollDatas.Find(x => x.dollData.name == trimmedNames[i]);

            if (findData != null)
            {
                findData.isLiked = true;
                findData.weight = likedWeight;
            }
        }
    }

    /// <summary>
    /// Needs a non-empty list. Example: weights of 100, 300 and 100 give a total of 500 and a roll
    /// from 0 to 499. A roll of 100 passes the sums 100 and 400 and returns the second doll, as
    /// every roll from 100 to 399 does.
    /// </summary>
    public DollData GetRandomDollData()
    {
        int tragetIndex = 0;
        int totalWeights = 0;

        for (int i = 0; i < favouriteDollDatas.Count; i++)
        {
            totalWeights += favouriteDollDatas[i].weight;
        }

        int randomWeight = UnityEngine.Random.Range(0, totalWeights);
        int curSumPivot = 0;
        for (int i = 0; i < favouriteDollDatas.Count; i++)
        {
            curSumPivot += favouriteDollDatas[i].weight;
            // Uses >, so a roll equal to a running sum picks the next entry and each entry gets
            // as many values of the roll range as its weight.
            if (curSumPivot > randomWeight)
            {
                tragetIndex = i;
                break;
            }
        }

        return favouriteDollDatas[tragetIndex].dollData;
    }
}
