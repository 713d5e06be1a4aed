// Stand-in for PostSharp's aspect base: without PostSharp's weaver an aspect is only a marker.
namespace PostSharp.Aspects;

public abstract class OnMethodBoundaryAspect : Attribute
{
}
