namespace Macssider
{
}
