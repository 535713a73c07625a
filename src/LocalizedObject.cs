// One text in both languages the game ships, under its key.
[System.Serializable]
public class LocalizedObject
{
    public string Key;
    public string Russion;
    public string English;
}
