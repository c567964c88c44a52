/*
 * Enumerates level identifiers, with Default as the zero value and the rest numbered in
 * declaration order.
 */
using UnityEngine;

/// <summary>
/// 枚举类，boss枚举关卡编号
/// </summary>
enum GAME
{
	Default,
	HomeWork,
	LXGame,
	LockTresure,
	PandaGame,
	Pintu,
	NinjiaGame,
	ProgramGame,
	sushedamensuo,
	LockBook,
	xlsold_wcsdgame,
	PhoneLock,
	Computer,
	BinaryLock,
	GuitarGame,
}
