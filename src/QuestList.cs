/// <summary>
/// Serializable data for one quest: its order, description, target item and count, reward, and
/// whether it is completed or a main quest.
/// </summary>
[System.Serializable]
public class QuestList {

    public int questID; // V jakem je poradi.
    public string quest;
    public int howMany;
    public int what;
    public string whatName;
    public int reward;
    public bool completed;
    public bool main;

    // Konstruktor. //00.0.1
    public QuestList(string name,
                    int id,
                    int co,
                    int number,
                    string nazev,
                    int odmena,
                    bool done,
                    bool isMain) {
        // Each argument is stored in the field that matches its position.
        questID = id;
        quest = name;
        what = co;
        howMany = number;
        whatName = nazev;
        reward = odmena;
        completed = done;
        main = isMain;

    }
}
