using UnityEngine;

/// <summary>
/// Стандартный класс пулящихся обьектов
/// </summary>
public class PoolObject : MonoBehaviour
{
    /// <summary>
    /// Пул в котором лежит обьект
    /// </summary>
    public ObjectPool Pool;

    /// <summary>
    /// Смещение на которое перемещается обьект после выхода дальше радиуса видимости
    /// </summary>
    public const int FarAwayPointParam = 100;

    /// <summary>
    /// Обьект в пуле
    /// </summary>
    public bool Pushed = true;

    /// <summary>
    /// Положить назад в пул
    /// </summary>
    public void Push()
    {
        ///Выключаем, сбрасываем масштаб
        ///Переносим в стек обьектов пула
        transform.gameObject.SetActive(false); 
        // Scale is reset because a pooled object may be returned mid-animation, and the next user
        // of it expects unit scale.
        transform.localScale = Vector3.one;
        // Pushing onto the pool's stack after deactivation means the object is never handed out
        // while still active.
        Pool.Objects.Push(transform.gameObject); 
        Pushed = true;
    }
}
