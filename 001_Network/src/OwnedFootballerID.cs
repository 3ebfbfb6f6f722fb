/// <summary>
/// Identifies an owned footballer by owner user id and footballer id. Equality needs both fields to
/// match; the hash uses only the footballer id, which equal values always share, so hash-based
/// lookups stay consistent.
/// </summary>
public struct OwnedFootballerID
{
	public int user_id;
	public long user_footballer_id;

	public OwnedFootballerID(int user_id, long user_footballer_id) {
		this.user_id = user_id;
		this.user_footballer_id = user_footballer_id;
	}

	public override int GetHashCode() {
		return user_footballer_id.GetHashCode();
	}

	public override bool Equals(object obj) {
		return (obj is OwnedFootballerID && (OwnedFootballerID)obj == this);
	}

	public static bool operator ==(OwnedFootballerID lhs, OwnedFootballerID rhs) {
		return (lhs.user_id == rhs.user_id && lhs.user_footballer_id == rhs.user_footballer_id);
	}

	public static bool operator !=(OwnedFootballerID lhs, OwnedFootballerID rhs) {
		return !(lhs == rhs);
	}
}
