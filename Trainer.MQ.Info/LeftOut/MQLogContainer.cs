namespace Trainer.MQ.Info
{
}
