namespace DestMath
{
}
