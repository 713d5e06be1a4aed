/*
 * Geological data model: points with id, name and X, Y, Z coordinates. Boreholls add a kind, soil
 * layers and probe readings keyed by depth. Profiles join boreholls in pairwise chains.
 */
namespace DRARARO_Domain.GeoEntities;

public interface IGeoEntity
{
    int Id { get; }
}

public class Hole : IGeoEntity
{
    public int Id { get; set; }

    public string Name { get; set; }

    public double X { get; set; }

    public double Y { get; set; }

    public double Z { get; set; }
}

public class Layer
{
    /// <summary>
    /// Depth of the layer's lower boundary below the boreholl top. The column and profile drawers
    /// start each layer at the previous layer's bottom, so layers are expected in increasing depth.
    /// </summary>
    public double Bottom { get; set; }

    public string Soil { get; set; }
}

public class Boreholl : Hole
{
    public BorehollKind BorehollKind { get; set; }

    public List<Layer> Layers { get; set; } = [];

    /// <summary>
    /// Keys are depths in metres and values are readings. DepthGraphDrawer takes the largest key as
    /// the graph depth, so an empty dictionary makes Max throw there.
    /// </summary>
    public Dictionary<double, double> HeadResistanceProbes { get; set; }

    public Dictionary<double, double> LateralResistanceProbes { get; set; }
}

/// <summary>
/// One segment of a profile. CreateProfileCommand takes every From plus the last To, so consecutive
/// chains are expected to share a boreholl.
/// </summary>
public class ProfileChain
{
    public Boreholl From { get; set; }

    public Boreholl To { get; set; }
}

public class Profile
{
    public string Name { get; set; }

    public List<ProfileChain> ActualChains { get; set; } = [];
}

public class ProfileInfo
{
    public string Name { get; set; }

    public List<Hole> Holes { get; set; } = [];
}
