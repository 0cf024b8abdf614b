// Client-side helpers of the FMStocks pages.
