/*
 * Lists prop kinds in declaration order, valued 0 through 7, with numbering separate from the
 * shop's items.
 */
using UnityEngine;


/*道具类型*/
public enum PROP_GOODS_TYPE{
	PROP_GOODS_FIRE_TYPE,
	
	PROP_GOODS_CROSS_TYPE,
	
	PROP_GOODS_RAINBOW_TYPE,

	PROP_GOODS_SHOOTLINE_TYPE,
	
	PROP_GOODS_EXCHANGE_TYPE,
	
	PROP_GOODS_KILLTUTOR_TYPE,
	
	PROP_GOODS_ADDSTEP_TYPE,
	
	PROP_GOODS_ADDTIME_TYPE,
}
