namespace TelriTor.OAuth
{
}
