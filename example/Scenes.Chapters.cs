using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static void ChooseChapters() { }
    static void Chapter1() { }
    static void Pintu() { }
    static void Chapter2() { }
}
