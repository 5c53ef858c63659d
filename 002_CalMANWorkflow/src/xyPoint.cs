// xyPoint.cs, part of CalMAN_Workflow

namespace CalMAN_Workflow
{
	/// <summary>
	/// Pair of doubles compared by the exact values of both X and Y, with a hash built by XOR of
	/// the two.
	/// </summary>
	public struct xyPoint
	{
		public double X;
		public double Y;

		public xyPoint(double X, double Y)
		{
			this.X = X;
			this.Y = Y;
		}

		public static bool operator ==(xyPoint lhObj, xyPoint rhObj)
		{
			if (lhObj.X != rhObj.X) return false;
			if (lhObj.Y != rhObj.Y) return false;
			return true;
		}

		public static bool operator !=(xyPoint lhObj, xyPoint rhObj)
		{
			return !(lhObj == rhObj);
		}

		public override int GetHashCode()
		{
			// XOR gives (1,2) and (2,1) the same hash, but equal points still always match.
			return X.GetHashCode() ^ Y.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// A boxed value of any other type is never equal.
			return obj.GetType() == typeof(xyPoint) && this == (xyPoint)obj;
		}
	}
}
