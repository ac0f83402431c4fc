/*
 * Delegate signature for a callback that receives one FocusItem value.
 */
using UnityEngine;

public delegate void RegisterFocus(FocusItem item);
