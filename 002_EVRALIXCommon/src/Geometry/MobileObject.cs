/*
 * Abstract base whose subclasses return a Point3D for a given time and base date.
 */
using System;
using OpenTK.Mathematics;

namespace EVRALIX.Common.Geometry
{
    public abstract class MobileObject 
    {
        public abstract Point3D MoveSceneTo(DateTime time, DateTime baseDate);
    }
}
