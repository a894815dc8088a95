/// <summary>
/// Four seasons; HexSpace sets season to tickNr modulo 4, starting at Spring.
/// </summary>
public enum Season {
	Spring,
	Summer,
	Autumn,
	Winter
}
