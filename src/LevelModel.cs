/*
 * Tracks campaign progress as a chapter number and a count of boss trips in that chapter, and
 * exposes the chapter's level as a reactive value. Init must run before anything reads mapLevel.
 * It rebuilds the mapping and forces chapter 0, so both subscribers fire. Each trip raises the
 * count, moves to the next chapter once the level's doors run out, and saves progress.
 */
using UnityEngine;
using UniRx;
using System;

[CreateAssetMenu(fileName = "LevelModel", menuName = "Player/LevelModel", order = 0)]
public class LevelModel : ScriptableObject
{
    public IntReactiveProperty chapterNum;
    public IntReactiveProperty travelBossCount;
    public OneLevel[] levels;

    public ReactiveProperty<OneLevel> mapLevel;
    private CompositeDisposable disposables = new CompositeDisposable();

    public void Init() {
        // An earlier Init's mapping and chapter subscriptions end here.
        disposables.Clear();
        mapLevel = chapterNum.Select(n => GetLevel(n)).ToReactiveProperty().AddTo(disposables);
        chapterNum.Subscribe(c => OnChapterChange(c)).AddTo(disposables);

        chapterNum.SetValueAndForceNotify(0);
    }

    void OnChapterChange(int n) {
        travelBossCount.Value = 0;
    }

    private OneLevel GetLevel(int chapter) {
        // Clamping keeps mapLevel valid past the last chapter, where IsEnd is true; with 3 levels,
        // chapter 3 maps to levels[2].
        int level = Mathf.Clamp(chapter, 0, levels.Length - 1);
        return levels[level];
    }

    public bool IsEnd() {
        return chapterNum.Value >= levels.Length;
    }

    public void ChangeTravelTime() {
        travelBossCount.Value++;
        // With 3 doors, the third trip makes the count 3 and raises the chapter, and the chapter
        // subscription then resets the count to 0.
        if (mapLevel.Value.IsNextChapter(travelBossCount.Value)) {
            chapterNum.Value++;
        }
        DataStore.Instance.SaveDatas(this, MainPlayer.Instance.player);
    }

    public MapManager GetGameMap() {
        return mapLevel.Value.GetMapDoorCfg(travelBossCount.Value).RandomMap();
    }
}

[System.Serializable]
public class OneLevel {
    public AudioClipVolume bgm;

    public MapDoorCfg cutSceneDoor;
    public MapDoorCfg[] MapDoors;

    public MapDoorCfg GetMapDoorCfg(int travelTime) {
        int idx = Mathf.Clamp(travelTime, 0, MapDoors.Length - 1);
        return MapDoors[idx];
    }

    public bool IsNextChapter(int travelTime) {
        return travelTime >= MapDoors.Length;
    }
}
