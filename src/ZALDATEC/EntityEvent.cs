namespace ZALDATEC
{
    public delegate void EntityEvent(IEntity entity, EntityEventType eventType);
}
