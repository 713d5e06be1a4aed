/*
 * A PostSharp method-boundary aspect that overrides none of the base's methods.
 */
using PostSharp.Aspects;

namespace DRARARO_Utils.UIServices;

public class LongActionAttribute : OnMethodBoundaryAspect
{
}
