/*
 * Holds one sample's x, y, p and t as public ints for BitBuffer.Pack.
 */
namespace Pelleren
{
    public class Packet
    {
        public int x;
        public int y;
        public int p;
        public int t;

        public Packet (int x, int y, int p, int t)
        {
            this.x = x;
            this.y = y;
            this.p = p;
            this.t = t;
        }
    }
}
