// Imported by several scripts; nothing in it is used.
namespace BelveniaDataClass
{
}
