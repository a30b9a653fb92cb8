// Card kinds of the data files (read as numbers); src names no member.
public enum CardType
{
}
