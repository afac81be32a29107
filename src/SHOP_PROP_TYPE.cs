/*
 * Lists shop entries, from props to money packs and gifts, numbered from 0 by declaration order.
 */
using UnityEngine;
/*商店的物品类型*/
public enum SHOP_PROP_TYPE{
	/// <summary>
	/// Holds 0, the default for an uninitialized field.
	/// </summary>
	SHOP_PROP_EMPTY_TYPE,
	
	SHOP_PROP_FIRE_TYPE,
	
	SHOP_PROP_CROSS_TYPE,
	
	SHOP_PROP_HAMMAR_TYPE,
	
	SHOP_PROP_SHOOTLINE_TYPE,
	
	SHOP_PROP_BRUSH_TYPE,
	
	SHOP_PROP_COLOR_BUBBLE_TYPE,
	
	SHOP_PROP_ADD_STEP_TYPE,
	
	SHOP_PROP_ADD_TIME_TYPE,
	
	SHOP_PROP_LOCKLINE_TYPE,
	
	SHOP_MONEY_ONE_TYPE,
	
	SHOP_MONEY_TWO_TYPE,
	
	SHOP_MONEY_THR_TYPE,
	
	SHOP_MONEY_FOU_TYPE,
	
	SHOP_POWER_TYPE,
	
	SHOP_BIG_GIFT_TYPE,
	
	SHOP_SMALL_GIFT_TYPE,
	
	SHOP_ONE_GIFT_TYPE,
	
	AWARD_MONEY_TYPE,
	
	SHOP_CRUSH_TYPE,
}
