/*
 * Five values a focus can refer to, numbered from zero in declaration order.
 */
using UnityEngine;

public enum FocusItem {
	Hat,
	NeckCloth,
	Jacket,
	Magnet,
	Ski
}
