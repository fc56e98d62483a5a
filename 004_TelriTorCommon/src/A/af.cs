// Stand-in for the obfuscated string table A.af that no file holds: the project hides some of
// its own strings behind it. Nothing is decoded here: every lookup returns an opaque token of
// private-use characters that spells the lookup's own number. It holds no hidden text and none
// of its characters occurs in real input, so prefix, equality, character-set and replace checks
// against it find nothing (an empty string would match every input and fail Replace/Split).
namespace A
{
    internal static class af
    {
        internal static string aew(int id)
        {
            var token = new System.Text.StringBuilder("\uE000");
            foreach (char digit in id.ToString(System.Globalization.CultureInfo.InvariantCulture))
                token.Append((char)('\uE010' + (digit - '0')));
            return token.Append('\uE001').ToString();
        }
    }
}
