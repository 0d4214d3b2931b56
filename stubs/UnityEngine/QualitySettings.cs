// Stand-in for the Unity 4 engine (UnityEngine), written from the game scripts' calls; not Unity's code.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static QualityLevel currentLevel = QualityLevel.Fantastic;
    }
}
