/*
 * Stores the offset between two points and derives its length, its angle, and which of MaxSector
 * equal angle slices that angle falls in.
 */
using System;


namespace Pelleren{
	public class Vector
	{
		const float pi = 3.1415f;
		const float half_pi = 1.57075f;
		const float QUTER_PI = 0.785375f;

		float m_X;
		float m_Y;

		public Vector()
		{
			m_X = 0.0f;
			m_Y = 0.0f;
		}

		public Vector(float x1, float y1,float x2,float y2){
			m_X = x2 - x1; 
			m_Y = y2 - y1; 

		}

		public float Length(){
			return (float)Math.Sqrt(m_X * m_X + m_Y*m_Y);
		}

		public float Psi(){
			return (float)Math.Atan2(m_Y,m_X);
		}

		public char GetSector(float offset, int MaxSector){
			int k;
			float psi = Psi() + offset;
        
			if(psi < 0.0f) {
				psi += pi*2;
			}
			// For example, psi 3.0 with MaxSector 4 gives floor(3.0 / 1.57075) = 1.
			k = (int) Math.Floor(psi/(pi*2/MaxSector));
			return Convert.ToChar(k);
		}
	}
}
