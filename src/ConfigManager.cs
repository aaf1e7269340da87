/*
 * Loads the two config assets from Resources into static fields, waiting one frame after each.
 * GameBoot runs this first, because other code reads these fields directly; a missing or mistyped
 * asset leaves its field null.
 */
using System.Collections;
using UnityEngine;

public class ConfigManager : SingletonMono<ConfigManager>
{
    public static ConfigFruitPrice configFruitPrice;
    public static FruitFieldConfig fruitFieldConfig;

    public IEnumerator ProgressLoadConfig()
    {
        configFruitPrice = Resources.Load("DataTable/ConfigFruitPrice", typeof(ScriptableObject)) as ConfigFruitPrice;
        yield return null;

        fruitFieldConfig = Resources.Load("DATA/FruitFieldData", typeof(ScriptableObject)) as FruitFieldConfig;
        yield return null;
    }
}
