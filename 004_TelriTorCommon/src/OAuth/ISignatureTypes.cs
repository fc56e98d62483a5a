namespace TelriTor.Common.OAuth
{
}
