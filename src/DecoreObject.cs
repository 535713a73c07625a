using UnityEngine;

/// <summary>
/// Класс, отвечает за работу декоративных объектов, таких как Шторы
/// </summary>
public class DecoreObject : GridObject
{
    /// <summary>
    /// Occupies a grid cell through GridObject only.
    /// </summary>
    public DecoreObject(Vector3 pos) : base(pos) { }
}
