/// <summary>
/// Serializable pair of a team sign number and team ID.
/// </summary>
[System.Serializable]
public class TeamSignIndex
{
    public int teamSignNum;
    public int teamID;
}
