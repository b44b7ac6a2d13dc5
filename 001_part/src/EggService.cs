/*
 * Supplies egg tuning data: timings for three speed classes, growth-level counts and one growth
 * preset per chapter. Each Get*Duration method maps an EggType to a class: food and stone eggs
 * share the medium values, the fast and slow unknown eggs use their own, and any other type gets
 * 0. EggPresetOfCurrentChapter reads the chapter from ProgressManager and returns the matching
 * entry of EggPresetByChapter, so that array must keep its four entries in chapter order.
 */
using System.Collections.Generic;

public class EggInfos
{
    public float FastEggValueVariation;
    public float SlowEggValueVariation;

    /// <summary>
    /// Entry i holds the preset for chapter i + 1, and the chapter lookup below indexes this array
    /// directly.
    /// </summary>
    public EggPresetByChapter[] EggPresetByChapter =
        new[]
        {
          new EggPresetByChapter(1), 
          new EggPresetByChapter(2), 
          new EggPresetByChapter(3),
          new EggPresetByChapter(4)
        };
    
    public float SlowStartDurationInSec;
    public float SlowGrowthDurationInSec;
    public float SlowMatureDurationInSec;
    public float SlowRottenDuration;

    public float MediumStartDurationInSec;
    public float MediumGrowthDurationInSec;
    public float MediumMatureDurationInSec;
    public float MediumRottenDuration;

    public float FastStartDurationInSec;
    public float FastGrowthDurationInSec;
    public float FastMatureDurationInSec;
    public float FastRottenDuration;

    public int FoodGrowthLevelCount;
    public int StoneGrowthLevelCount;
    public int FastGrowthLevelCount;
    public int SlowGrowthLevelCount;

    public EggPresetByChapter EggPresetOfCurrentChapter
    {
        get
        {
            // Maps the zero-based chapter to an array slot: chapters 1 to 4 use slots 0 to 3, and
            // chapter 5 (key 4) reuses slot 3. A chapter outside 1 to 5 has no key, so the indexer
            // throws KeyNotFoundException. The dictionary is rebuilt on every read.
            var indexPerChapter = new Dictionary<int, int>
            {
                {0, 0},
                {1, 1},
                {2, 2},
                {3, 3},
                {4, 3}
            };
                return EggPresetByChapter[indexPerChapter[ProgressManager.GetCurrentChapter() - 1]];
        }
    }

    /// <summary>
    /// Food and stone eggs share the medium timings. The three duration getters below follow the
    /// same mapping, and an unlisted type yields 0.
    /// </summary>
    public float GetStartUpDuration(EggType Type)
    {
        switch(Type)
        {
            case EggType.FoodEgg:
            case EggType.StoneEgg:
                return MediumStartDurationInSec;

            case EggType.FastUnknownEgg:
                return FastStartDurationInSec;

            case EggType.SlowUnknownEgg:
                return SlowStartDurationInSec;

            default:
                return 0;
        }
    }

    public float GetGrowthDuration(EggType Type)
    {
        switch(Type)
        {
            case EggType.FoodEgg:
            case EggType.StoneEgg:
                return MediumGrowthDurationInSec;

            case EggType.FastUnknownEgg:
                return FastGrowthDurationInSec;

            case EggType.SlowUnknownEgg:
                return SlowGrowthDurationInSec;

            default:
                return 0;
        }
    }

    public float GetMatureDuration(EggType Type)
    {
        switch(Type)
        {
            case EggType.FoodEgg:
            case EggType.StoneEgg:
                return MediumMatureDurationInSec;

            case EggType.FastUnknownEgg:
                return FastMatureDurationInSec;

            case EggType.SlowUnknownEgg:
                return SlowMatureDurationInSec;

            default:
                return 0;
        }
    }

    public float GetRottenDuration(EggType Type)
    {
        switch(Type)
        {
            case EggType.FoodEgg:
            case EggType.StoneEgg:
                return MediumRottenDuration;

            case EggType.FastUnknownEgg:
                return FastRottenDuration;

            case EggType.SlowUnknownEgg:
                return SlowRottenDuration;

            default:
                return 0;
        }
    }
}

public class EggPresetByChapter
{
    /// <summary>
    /// Number of egg levels; every array in a preset has this length, so valid level indices run
    /// from 0 to 9.
    /// </summary>
    public static readonly int EGG_LEVEL = 10;

    public int Chapter;
    
    public int[] FoodGrowth = new int[EGG_LEVEL];
    public int[] StoneGrowth = new int[EGG_LEVEL];
    public int[] FastFoodGrowth = new int[EGG_LEVEL];
    public int[] FastStoneGrowth = new int[EGG_LEVEL];
    public int[] SlowFoodGrowth = new int[EGG_LEVEL];
    public int[] SlowStoneGrowth = new int[EGG_LEVEL];
    public bool[] SlowFirstMountAvailable = new bool[EGG_LEVEL];
    public bool[] SlowSecondMountAvailable = new bool[EGG_LEVEL];

    public EggPresetByChapter(int Chapter)
    {
        this.Chapter = Chapter;

        // Sets each level to 0 or false, the same values new arrays already hold.
        for (int i=0; i<EGG_LEVEL; ++i)
        {
            FoodGrowth[i] = 0;
            StoneGrowth[i] = 0;
            FastFoodGrowth[i] = 0;
            FastStoneGrowth[i] = 0;
            SlowFoodGrowth[i] = 0;
            SlowStoneGrowth[i] = 0;
            SlowFirstMountAvailable[i] = false;
            SlowSecondMountAvailable[i] = false;
        }
    }
}
