// Card reward envelopes; the server sends the name, parsed with Enum.Parse.
public enum EnvelopeType
{
    LARGE
}
