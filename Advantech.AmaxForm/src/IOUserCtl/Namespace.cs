// Named in a using directive of this part's files; nothing of it is used, so it holds no type.
namespace IOUserCtl
{
}
