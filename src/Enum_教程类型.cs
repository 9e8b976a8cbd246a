/*
 * Tutorial kinds; C_教程 reads and writes a saved flag only for 场景1教程 and 定身术教程, and never for Null.
 */
using UnityEngine;

public enum Enum_教程类型
{ 
	Null,
	场景1教程,
	定身术教程,
}
