/*
 * Turns a stored payment, given by id, into a transfer print model.
 */
namespace Skup.Prints.Transfer
{
    public interface IPaymentToTransfer
    {
        TransferModel Convert(long paymentId);
    }
}
