// Index 0 is never picked (SimulationEventSystem draws from 1); the names print as "第一区" etc.
public enum DistrictName
{
    零,
    一,
    二,
    三,
    四,
    五,
    六,
    七,
    八,
    九,
}
