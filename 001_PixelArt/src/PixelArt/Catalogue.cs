using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace PixelArt
{
    /// <summary>
    /// The colouring items, read from Resources/Coloring.json.
    /// </summary>
    public class ListColoring
    {
        static ListColoring _instance;

        public string DailyBonus;

        public ColoringItem[] Items;

        static ListColoring Instance => _instance ?? (_instance = JsonConvert.DeserializeObject<ListColoring>(Resources.Load<TextAsset>("Coloring").text));

        public static string DailyBonusId => Instance.DailyBonus;

        public static ColoringItem GetById(string id)
        {
            return Array.Find(Instance.Items, item => item.Id == id);
        }
    }

    /// <summary>
    /// A voxel model to colour: its palette, and its layers from the front, each a list of rows
    /// where a digit is a palette colour and '.' is empty.
    /// </summary>
    public class ColoringItem
    {
        public string Id;

        public Color[] Palette;

        public string[][] Layers;

        public readonly ColoringProgress Progress = new ColoringProgress();

        public ColoringItemData Data => new ColoringItemData(Id);
    }

    public class ColoringItemData
    {
        readonly string _id;

        public ColoringItemData(string id)
        {
            _id = id;
        }

        /// <summary>
        /// Kept in GameData, so an unlock lasts.
        /// </summary>
        public bool Unlocked
        {
            get => GameData.Instance.UnlockedItems.Contains(_id);
            set
            {
                if (value)
                    GameData.Instance.UnlockedItems.Add(_id);
                else
                    GameData.Instance.UnlockedItems.Remove(_id);
            }
        }
    }

    public class ColoringProgress
    {
        readonly HashSet<Vector3Int> _painted = new HashSet<Vector3Int>();

        public bool IsPainted(Vector3Int point) => _painted.Contains(point);

        public void Paint(Vector3Int point) => _painted.Add(point);
    }

    /// <summary>
    /// The daily bonus item's wait, kept in GameData; a watched video takes Boost off it once.
    /// </summary>
    public static class DailyBonus
    {
        public static readonly TimeSpan Boost = TimeSpan.FromHours(1);

        public static string Id => ListColoring.DailyBonusId;

        public static TimeSpan TimeLeft
        {
            get
            {
                var left = GameData.Instance.DailyBonusTime - DateTime.UtcNow;
                return left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

        public static bool TimeLeftLessBoost => TimeLeft < Boost;

        public static bool Boosted => GameData.Instance.DailyBonusBoosted;

        public static void BoostUnlock()
        {
            GameData.Instance.DailyBonusBoosted = true;
            GameData.Instance.DailyBonusTime -= Boost;
        }
    }
}
