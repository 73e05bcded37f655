/// <summary>
/// Decides which clan management actions one role may take on another. It compares role enum
/// values, where a higher value means a more senior role, and maps each role to its phrase key.
/// </summary>
public static class ClanUtility
{
	/// <summary>
	/// This compares against the role the target would hold after promotion. If roles are
	/// consecutive in the order Member, Elder, CoLeader, Leader, a CoLeader can promote a Member,
	/// because Elder is still below CoLeader. It cannot promote an Elder, because the new CoLeader
	/// would equal the sender.
	/// </summary>
	public static bool CanPromote(ClanRole senderRole, ClanRole targetRole)
    {
		// Sender must stay superior to the target's promoted role
		return senderRole > targetRole + 1;
	}

	public static bool CanDemote(ClanRole senderRole, ClanRole targetRole)
	{
		// Only if sender is superior to target will allow demotion
		if (senderRole <= targetRole)
			return false;

		// Only roles above elder can be demoted
		return targetRole > ClanRole.Elder;
	}

	public static bool CanKick(ClanRole senderRole, ClanRole targetRole)
    {
		// Co-Leader and above will allow kicking
		if (senderRole < ClanRole.CoLeader)
			return false;

		// Only member can get kicked
		if (targetRole != ClanRole.Member)
			return false;

		return true;
	}

	/// <summary>
	/// Any value outside the four listed roles falls through and yields an empty string.
	/// </summary>
	public static string GetRolePhrase(ClanRole role)
    {
		switch (role)
        {
			case ClanRole.Member:
				return "clan.role.member";
			case ClanRole.Elder:
				return "clan.role.elder";
			case ClanRole.CoLeader:
				return "clan.role.co_leader";
			case ClanRole.Leader:
				return "clan.role.leader";
        }
		return string.Empty;
	}
}
