//问卷有关信息
public class QstnaireData
{
    public long qid;
    public long uuid;
    /// <summary>
    /// Both ratings are floats, and uploadtime is kept as text.
    /// </summary>
    public float gamestars;
    public float gamediffculties;
    public string suggesstionsdetails;
    public string uploadtime;

}
