/*
 * Tracks a fish's hit points as HugeNum values with a cached float ratio for display. Both
 * initialisers replace a zero or negative maximum with one, so the ratio always has a positive
 * divisor.
 */
using DORLABEX.Math;

namespace FishIdle.Game
{
    public sealed class FishHealth
    {
        public HugeNum hp;
        public HugeNum maxHp;
        public float hpRatio;

        public void Init(HugeNum maxHp)
        {
            if (maxHp.IsZero() || maxHp.IsNegative())
            {
                maxHp = HugeNum.one;
            }

            this.maxHp = maxHp;
            hp = this.maxHp;
            hpRatio = 1f;
        }

        public void Init(HugeNum hp, HugeNum maxHp)
        {
            this.hp = hp;
            this.maxHp = maxHp;
            if (this.maxHp.IsZero() || this.maxHp.IsNegative())
            {
                this.maxHp = HugeNum.one;
            }

            // hp is clamped into 0 to maxHp. If TryGetFloat cannot produce the ratio, it falls
            // back to 0.
            if (this.hp > this.maxHp)
            {
                this.hp = this.maxHp;
            }
            else if (this.hp.IsNegative())
            {
                this.hp = HugeNum.zero;
            }

            if (!(this.hp / this.maxHp).TryGetFloat(out hpRatio))
            {
                hpRatio = 0f;
            }
        }

        public void Reset()
        {
            hp = maxHp;
            hpRatio = 1f;
        }

        public void TakeDamage(HugeNum dmg)
        {
            // Once hp reaches zero, further damage is ignored. Overshoot is clamped, so 5 hp
            // taking 8 damage ends at 0 with a ratio of 0.
            if (!hp.IsZero())
            {
                hp -= dmg;

                if (hp.IsNegative())
                {
                    hp = HugeNum.zero;
                }

                if (!(hp / maxHp).TryGetFloat(out hpRatio))
                {
                    hpRatio = 0f;
                }
            }
        }
    }
}
