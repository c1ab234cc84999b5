namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Type of a service payment.
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// Transfer of specific amount.
        /// </summary>
        Transfer,

        /// <summary>
        /// Payment over PayPal.
        /// </summary>
        PayPal,
    }

}
