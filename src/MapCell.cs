/*
 * Holds up to six entities for one map grid cell in a fixed array whose first memberCount slots
 * are in use. Add ignores duplicates and fails only when the cell is full. Remove fills the gap
 * with the last member, so member order is not kept.
 */
using DL.Cache;
using FishIdle.Game;

public sealed class MapCell
{
    public const int MAX_MEMBERS = 6;
    public GameObjectEntity[] members;
    public int memberCount;

    public MapCell()
    {
        members = new GameObjectEntity[MAX_MEMBERS];
    }

    public bool HasFreeSpace()
    {
        return memberCount < MAX_MEMBERS;
    }

    public bool Has(GameObjectEntity entity)
    {
        for (int i = 0; i < memberCount; i++)
        {
            if (members[i] == entity)
                return true;
        }

        return false;
    }

    public bool Add(GameObjectEntity entity)
    {
        // An entity already present counts as success without taking another slot.
        for (int i = 0; i < memberCount; i++)
        {
            if (members[i] == entity)
                return true;
        }

        if (memberCount < MAX_MEMBERS)
        {
            members[memberCount++] = entity;
            return true;
        }

        return false;
    }

    public bool Remove(GameObjectEntity entity)
    {
        for (int i = 0; i < memberCount; i++)
        {
            if (members[i] == entity)
            {
                // Swap-remove: removing A from [A, B, C] moves C into slot 0 and leaves
                // memberCount at 2.
                memberCount -= 1;
                if (i == memberCount)
                {
                    members[i] = null;
                }
                else
                {
                    members[i] = members[memberCount];
                }
                return true;
            }
        }

        return false;
    }
    
    public void RemoveAll()
    {
        if (memberCount > 0)
        {
            for (int i = 0; i < memberCount; i++) 
            {
                members[i] = null;
            }
            memberCount = 0;
        }
    }
}
