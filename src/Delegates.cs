/*
 * Event delegate signatures: a vector with a flag, a float, an int, or none.
 */
using UnityEngine;

public delegate void VoidVector3(Vector3 vector, bool track);
public delegate void SingleParamEventFloat(float val);
public delegate void SingleParamEventInt(int val);
public delegate void NoParamEvent();
