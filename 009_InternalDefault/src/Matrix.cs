namespace InternalDefault
{
    /// <summary>
    /// Smoothing kernels used by the unsharp filters of ExtBitmap.
    /// </summary>
    public class Matrix
    {
        /// <summary>
        /// The smoothing kernel an unsharp mask subtracts (see DMFilters.UnSharp).
        /// </summary>
        public enum eMatrix
        {
            eGaussian3x3,
            eGaussian5x5Type1,
            eMean3x3,
            eMean5x5
        }

        /// <summary>3x3 Gaussian (binomial) kernel; its weights sum to 16.</summary>
        public static double[,] Gaussian3x3
        {
            get { return new double[,] { { 1, 2, 1 }, { 2, 4, 2 }, { 1, 2, 1 } }; }
        }

        /// <summary>5x5 Gaussian (binomial) kernel; its weights sum to 256.</summary>
        public static double[,] Gaussian5x5Type1
        {
            get
            {
                return new double[,] { { 1, 4, 6, 4, 1 }, { 4, 16, 24, 16, 4 }, { 6, 24, 36, 24, 6 },
                                       { 4, 16, 24, 16, 4 }, { 1, 4, 6, 4, 1 } };
            }
        }

        /// <summary>3x3 mean kernel.</summary>
        public static double[,] Mean3x3
        {
            get { return new double[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } }; }
        }

        /// <summary>5x5 mean kernel.</summary>
        public static double[,] Mean5x5
        {
            get
            {
                return new double[,] { { 1, 1, 1, 1, 1 }, { 1, 1, 1, 1, 1 }, { 1, 1, 1, 1, 1 },
                                       { 1, 1, 1, 1, 1 }, { 1, 1, 1, 1, 1 } };
            }
        }
    }
}
