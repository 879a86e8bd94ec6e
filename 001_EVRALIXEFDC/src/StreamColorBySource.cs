/*
 * Three internal choices for what a stream's color comes from.
 */
namespace EVRALIX.EFDC;

internal enum StreamColorBySource
{
    Uniform,
    Speed,
    Scalar,
}
