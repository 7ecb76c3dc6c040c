using System.Linq;

namespace Validacao
{
    /// <summary>
    /// Checks a Brazilian CPF number by its two check digits.
    /// </summary>
    public static class ValidaCPF
    {
        /// <summary>
        /// Dots, dashes and spaces are ignored, so "529.982.247-25" and "52998224725" are the same
        /// number. The number must have 11 digits, and a number made of one repeated digit is
        /// refused even though its check digits add up.
        /// </summary>
        public static bool CPFisOK(string cpf)
        {
            string numero = new string(cpf.Where(c => c != '.' && c != '-' && c != ' ').ToArray());
            if (numero.Length != 11 || !numero.All(c => c >= '0' && c <= '9') || numero.Distinct().Count() == 1)
                return false;

            return DigitoVerificador(numero, 9) == numero[9] - '0' && DigitoVerificador(numero, 10) == numero[10] - '0';
        }

        // Each of the first "tamanho" digits is weighted from tamanho + 1 down to 2. A remainder
        // below 2 gives the digit 0, otherwise the digit is 11 less the remainder.
        private static int DigitoVerificador(string numero, int tamanho)
        {
            int soma = 0;
            for (int i = 0; i < tamanho; i++)
                soma += (numero[i] - '0') * (tamanho + 1 - i);
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
