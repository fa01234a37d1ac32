/*
 * Four conversation metadata keys with explicit values; none of them is 0.
 */
namespace Cyvotra.Services
{
    public enum MetadataKey
    {
        Name = 3640,
        Topic = 3644,
        Guidelines = 3652,
        Picture = 3658
    }
}
