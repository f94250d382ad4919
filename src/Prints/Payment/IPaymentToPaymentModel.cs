/*
 * Builds print models of a payment by id, as an original and as a copy.
 */
namespace Skup.Prints.Payment
{
    public interface IPaymentToPaymentModel
    {
        PaymentModel Original(long paymentId);

        PaymentModel Copy(long paymentId);
    }
}
