/// <summary>
/// チームがユーザーのチームか NPC のチームか. Team.mUserOrNPC が持つ.
/// </summary>
public enum UserNPC_Flag
{
    User = 0,
    NPC = 1,
}
