/*
 * Declares the item kinds as an enum nested in a MonoBehaviour, giving each kind a fixed integer
 * value.
 */
using UnityEngine;

public class Item : MonoBehaviour {

    /// <summary>
    /// Each value is set explicitly and equals the number at the end of its name. The category
    /// prefixes are interleaved: food appears at 0–11, 17–20, 22–23 and 29–30, between object and
    /// arms entries. Because of this, no value range marks a category.
    /// </summary>
    public enum ItemType
    {
        _FOOD_MEAT_0 = 0,
        _FOOD_EGG_1 = 1,
        _FOOD_CARROT_2 = 2,
        _FOOD_APPLE_3 = 3,
        _FOOD_BANANA_4 = 4,
        _FOOD_GRAPE_5 = 5,
        _FOOD_RICE_6 = 6,
        _FOOD_MILK_7 = 7,
        _FOOD_WATER_8 = 8,
        _FOOD_HOTWATER_9 = 9,
        _FOOD_EGGPLANT_10 = 10,
        _FOOD_WHEAT_11 = 11,
        _OBJECT_GOLD_12 = 12,
        _OBJECT_GOLDBULLION_13 = 13,
        _OBJECT_IRON_14 = 14,
        _OBJECT_IRONBULLION_15 = 15,
        _OBJECT_WOODBULLION_16 = 16,
        _FOOD_TOMATOJUICE_17 = 17,
        _FOOD_CARROTJUICE_18 = 18,
        _FOOD_BANANAJUICE_19 = 19,
        _FOOD_GRAPEJUICE_20 = 20,
        _OBJECT_TOWEL_21 = 21,
        _FOOD_CAKE_22 = 22,
        _FOOD_ICECREAM_23 = 23,
        _OBJECT_PEARL_24 = 24,
        _ARMS_SWORD_25 = 25,
        _ARMS_SHIELD_26 = 26,
        _ARMS_ARMOR_27 = 27,
        _ARMS_ARROW_28 = 28,
        _FOOD_MUSHROOM_29 = 29,
        _FOOD_FRUITPUNCH_30 = 30,
        _SPECIAL_ADVBOX_31 = 31
    }

}
