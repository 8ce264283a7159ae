/*
 * Declares UI callback delegates that take a GameObject, one of them also a pointer ID, and enums
 * naming menu tabs, extra panels and achievement groups.
 */
using UnityEngine;
using UnityEngine.UI;

using TDTK;

namespace ELETD_UI{
public delegate void Callback(GameObject uiObj);
public delegate void CallbackInputDependent(GameObject uiObj, int pointerID);

public enum _UIMTab{ PlayResume, Play1, Play2, Setting, Score, Store }
public enum _UIMExtra{ Tower, Build, Credit }

public enum _UIMAchievements { Tower, Basic, Advanced }

}
